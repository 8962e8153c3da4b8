// Fills the widget's order and component type dropdowns, each with a blank first option.
for (const form of document.querySelectorAll('form.order-component-query')) {
    form.OrderId.add(new Option('', ''));
    form.NewComponentType.add(new Option('', ''));
    abp.fill(form.OrderId, '/api/app/cpm-order', 'code', 'id');
    abp.fill(form.NewComponentType, '/api/app/cpm-new-component-type', 'text', 'text');
}
